-- Calendar.sdf: the almanac and weather database that ships with the app, built at build time.
CREATE TABLE weather_prov (provcode NVARCHAR(20) PRIMARY KEY, provname NVARCHAR(50), pinyin NVARCHAR(100), py NVARCHAR(20));
CREATE TABLE weather_area (areacode NVARCHAR(20), areaname NVARCHAR(50), provcode NVARCHAR(20), pinyin NVARCHAR(100), py NVARCHAR(20));
CREATE TABLE weather_city (citycode NVARCHAR(20), cityname NVARCHAR(50), areacode NVARCHAR(20), pinyin NVARCHAR(100), py NVARCHAR(20), provincename NVARCHAR(50));
CREATE INDEX city_name ON weather_city (cityname);
CREATE INDEX city_pinyin ON weather_city (pinyin);
CREATE INDEX city_py ON weather_city (py);
CREATE INDEX city_search ON weather_city (cityname, pinyin, py);
CREATE TABLE advices (AutoCode INTEGER PRIMARY KEY AUTOINCREMENT, Code INT, dayGZ NVARCHAR(100), fetus NVARCHAR(100), favonian NVARCHAR(1000), appropriate NVARCHAR(1000), terrible NVARCHAR(1000), avoid NVARCHAR(1000));

INSERT INTO weather_prov VALUES ('10101', '北京', 'beijing', 'bj');
INSERT INTO weather_prov VALUES ('10102', '上海', 'shanghai', 'sh');
INSERT INTO weather_prov VALUES ('10119', '江苏', 'jiangsu', 'js');
INSERT INTO weather_prov VALUES ('10121', '浙江', 'zhejiang', 'zj');
INSERT INTO weather_prov VALUES ('10127', '四川', 'sichuan', 'sc');
INSERT INTO weather_prov VALUES ('10128', '广东', 'guangdong', 'gd');

INSERT INTO weather_area VALUES ('1010101', '北京', '10101', 'beijing', 'bj');
INSERT INTO weather_area VALUES ('1010201', '上海', '10102', 'shanghai', 'sh');
INSERT INTO weather_area VALUES ('1011901', '南京', '10119', 'nanjing', 'nj');
INSERT INTO weather_area VALUES ('1011904', '苏州', '10119', 'suzhou', 'sz');
INSERT INTO weather_area VALUES ('1012101', '杭州', '10121', 'hangzhou', 'hz');
INSERT INTO weather_area VALUES ('1012104', '宁波', '10121', 'ningbo', 'nb');
INSERT INTO weather_area VALUES ('1012701', '成都', '10127', 'chengdu', 'cd');
INSERT INTO weather_area VALUES ('1012801', '广州', '10128', 'guangzhou', 'gz');
INSERT INTO weather_area VALUES ('1012806', '深圳', '10128', 'shenzhen', 'sz');

INSERT INTO weather_city VALUES ('101010100', '北京', '1010101', 'beijing', 'bj', '北京');
INSERT INTO weather_city VALUES ('101010200', '海淀', '1010101', 'haidian', 'hd', '北京');
INSERT INTO weather_city VALUES ('101020100', '上海', '1010201', 'shanghai', 'sh', '上海');
INSERT INTO weather_city VALUES ('101020200', '闵行', '1010201', 'minhang', 'mh', '上海');
INSERT INTO weather_city VALUES ('101190101', '南京', '1011901', 'nanjing', 'nj', '江苏');
INSERT INTO weather_city VALUES ('101190401', '苏州', '1011904', 'suzhou', 'sz', '江苏');
INSERT INTO weather_city VALUES ('101190402', '常熟', '1011904', 'changshu', 'cs', '江苏');
INSERT INTO weather_city VALUES ('101210101', '杭州', '1012101', 'hangzhou', 'hz', '浙江');
INSERT INTO weather_city VALUES ('101210102', '萧山', '1012101', 'xiaoshan', 'xs', '浙江');
INSERT INTO weather_city VALUES ('101210401', '宁波', '1012104', 'ningbo', 'nb', '浙江');
INSERT INTO weather_city VALUES ('101270101', '成都', '1012701', 'chengdu', 'cd', '四川');
INSERT INTO weather_city VALUES ('101280101', '广州', '1012801', 'guangzhou', 'gz', '广东');
INSERT INTO weather_city VALUES ('101280102', '番禺', '1012801', 'panyu', 'py', '广东');
INSERT INTO weather_city VALUES ('101280601', '深圳', '1012806', 'shenzhen', 'sz', '广东');

-- Advice of a few days, by lunar month (Code) and day stem-branch (dayGZ).
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (12, '壬寅', '仓库炉 房内南', '天德合 月空 王日 天仓 要安 五合 鸣吠对', '安床 解除 裁衣 竖柱 上梁 交易 立券 纳财 纳畜 牧养 入殓 移柩 安葬 启钻', '月建 小时 土府 往亡 天刑', '嫁娶 出行 动土 开渠 入宅 祭祀 掘井');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (12, '癸卯', '房床门 房内西', '官日 吉期 玉宇 五合 鸣吠对', '嫁娶 安床 开光 出行 祭祀 动土 出火 解除 会亲友 开市 交易 立券 挂匾 入宅 移徙 拆卸 破土 启钻 安葬', '大时 大败 咸池 朱雀', '掘井 词讼');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (1, '甲辰', '占门栖 房内东', '守日 天巫 福德 六仪 金堂 金匮', '嫁娶 开光 求嗣 会亲友 安床 牧养 塑绘 针灸', '厌对 招摇 九空 九坎 九焦 复日', '入宅 移徙 出火 分居 安香 作灶 开市 交易 立券 安葬 动土 伐木');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (1, '乙巳', '碓磨床 房内东', '相日 宝光', '作灶 解除 平治道涂', '天罡 死神 月刑 月害 游祸 五虚 重日', '栽种 出行 祈福 行丧 纳畜 安葬 安门 伐木 作梁 牧养');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (1, '丙午', '厨灶碓 房内东', '月德 月恩 四相 时德 民日 三合 临日 天马 时阴 鸣吠', '解除 沐浴', '死气 白虎', '诸事不宜');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (11, '庚申', '碓磨炉 外东南', '母仓 三合 天喜 天医 玉宇 除神 青龙 鸣吠', '解除 扫舍 馀事勿取', '九坎 九焦 土符 大煞 五离 八专', '诸事不宜');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (11, '辛酉', '厨灶门 外东南', '母仓 金堂 除神 明堂 鸣吠', '祭祀 开光 理发 整手足甲 安床 作灶 扫舍 教牛马', '河魁 大时 大败 咸池 四耗 地囊 五离', '伐木 纳畜 破土 安葬 开生坟 嫁娶 开市 动土 交易 作梁');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (11, '壬戌', '仓库栖 外东南', '月德 时阳 生气', '祭祀 祈福 求嗣 开光 拆卸 修造 动土 上梁 安床 置产 栽种 破土', '五虚 九空 往亡 天刑', '嫁娶 进人口 安葬 出行 赴任 入宅 移徙 入殓 开渠');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (11, '癸亥', '占房床 外东南', '王日', '沐浴 冠笄 补垣 塞穴 裁衣 修造 作梁 开柱眼 安碓磑 筑堤 开厕 断蚁', '游祸 血支 四穷 六蛇 复日 重日 朱雀', '移徙 入宅 嫁娶 祈福 开光 掘井');
INSERT INTO advices (Code, dayGZ, fetus, favonian, appropriate, terrible, avoid) VALUES (11, '甲子', '占门碓 外东南', '天恩 天赦 月恩 四相 官日 敬安 金匮', '交易 进人口 祭祀 沐浴 捕捉 入殓 除服 成服 安葬 谢土 启钻 修坟', '月建 小时 土府 月厌 地火', '斋醮 入宅 修造 动土 破土');
